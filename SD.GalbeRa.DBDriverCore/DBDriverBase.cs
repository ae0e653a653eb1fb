using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Base class of the database drivers. A driver knows the db types of its database (their names, .NET types and the conversions from
	/// .NET types), the functionality the database supports, and how to connect to it and retrieve the meta-data of a schema from it. The
	/// base class drives the population of catalogs with that meta-data.
	/// </summary>
	public abstract class DBDriverBase : ICloneable
	{
		#region Class Member Declarations
		private Dictionary<ConnectionElement, string> _connectionElements;
		private Dictionary<Type, object> _defaultValuePerTypeForParameters;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="numberOfDBTypes">The number of db types of the database. The db type values are 0 up to numberOfDBTypes-1, indexes in
		/// DBTypesAsString and DBTypesAsNETType, which the driver fills.</param>
		protected DBDriverBase(int numberOfDBTypes)
		{
			this.DBTypesAsString = new string[numberOfDBTypes];
			this.DBTypesAsNETType = new Type[numberOfDBTypes];
			this.DBTypesAsProviderType = new string[numberOfDBTypes];
			this.NETToDBTypeConversions = new List<NETToDBTypeConversion>();
			this.RdbmsFunctionalityAspects = new HashSet<RdbmsFunctionalityAspect>();
			_connectionElements = new Dictionary<ConnectionElement, string>();
			_defaultValuePerTypeForParameters = new Dictionary<Type, object>();
		}


		/// <summary>
		/// Creates the instance of the driver class with the namespace and class name specified, from the assembly specified.
		/// </summary>
		/// <param name="driverAssembly">The assembly with the driver.</param>
		/// <param name="driverNamespace">The namespace of the driver class.</param>
		/// <param name="driverClassName">Name of the driver class.</param>
		/// <returns>the driver instance, or null if the assembly has no class with that name which derives from DBDriverBase</returns>
		public static DBDriverBase CreateDBDriverInstance(Assembly driverAssembly, string driverNamespace, string driverClassName)
		{
			if(driverAssembly == null)
			{
				return null;
			}
			var typeName = string.IsNullOrEmpty(driverNamespace) ? driverClassName : driverNamespace + "." + driverClassName;
			var driverType = driverAssembly.GetType(typeName, false);
			if((driverType == null) || driverType.IsAbstract || !typeof(DBDriverBase).IsAssignableFrom(driverType))
			{
				return null;
			}
			return (DBDriverBase)Activator.CreateInstance(driverType);
		}


		#region Meta-data population
		/// <summary>
		/// Populates the catalogs specified with the meta-data of the elements specified, retrieved from the database. Per catalog, each 
		/// schema is populated by the driver; an error in a schema is logged in the schema's error log and doesn't stop the other schemas from
		/// being populated. After its schemas, what spans the schemas of the catalog is populated by the driver (PopulateCatalogAfterSchemas);
		/// an error there is logged in the catalog's error log. The populated catalogs are synced with the database. Progress is reported 
		/// through the callbacks, which the driver can use as well while populating: InitTasks/TaskStart/TaskComplete per catalog, 
		/// InitSubtasks/SubtaskStart/SubtaskComplete per schema.
		/// </summary>
		/// <param name="callBacks">The progress callbacks. Can be empty.</param>
		/// <param name="elementsToPopulate">The names of the elements to retrieve, per schema, per catalog name. Null retrieves nothing.</param>
		/// <returns>the populated catalogs</returns>
		public List<DBCatalog> PopulateCatalogs(Dictionary<ProgressCallBack, object> callBacks, Dictionary<string, List<DBSchemaElementNameContainer>> elementsToPopulate)
		{
			this.TaskProgressInitHandler = GetCallBack<Action<int>>(callBacks, ProgressCallBack.InitTasks);
			this.TaskProgressTaskStartHandler = GetCallBack<Action<string>>(callBacks, ProgressCallBack.TaskStart);
			this.TaskProgressTaskCompletedHandler = GetCallBack<Action>(callBacks, ProgressCallBack.TaskComplete);
			this.SubTaskProgressInitHandler = GetCallBack<Action<int>>(callBacks, ProgressCallBack.InitSubtasks);
			this.SubTaskProgressTaskStartHandler = GetCallBack<Action<string>>(callBacks, ProgressCallBack.SubtaskStart);
			this.SubTaskProgressTaskCompletedHandler = GetCallBack<Action>(callBacks, ProgressCallBack.SubtaskComplete);

			var toReturn = new List<DBCatalog>();
			var toPopulate = elementsToPopulate ?? new Dictionary<string, List<DBSchemaElementNameContainer>>();
			var syncMoment = DateTime.UtcNow;
			// the retrieved meta-data is the starting point of a relational model, not an undoable change.
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			try
			{
				this.TaskProgressInitHandler(toPopulate.Count);
				foreach(var catalogElements in toPopulate)
				{
					this.TaskProgressTaskStartHandler(string.Format("Retrieving meta-data of catalog '{0}'", catalogElements.Key));
					var catalog = new DBCatalog(this.DBDriverID, catalogElements.Key);
					var schemasToPopulate = catalogElements.Value ?? new List<DBSchemaElementNameContainer>();
					this.SubTaskProgressInitHandler(schemasToPopulate.Count);
					foreach(var schemaElements in schemasToPopulate)
					{
						this.SubTaskProgressTaskStartHandler(string.Format("Retrieving meta-data of schema '{0}'", schemaElements.SchemaName));
						var schema = new DBSchema(schemaElements.SchemaName);
						catalog.Schemas.Add(schema);
						try
						{
							this.PopulateSchema(schema, schemaElements);
						}
						catch(Exception ex)
						{
							schema.ErrorLog.Add(new DBErrorLogEntry("Schema retrieval", ex.Message, false));
						}
						schema.LastSyncWithDatabaseUTC = syncMoment;
						this.SubTaskProgressTaskCompletedHandler();
					}
					try
					{
						this.PopulateCatalogAfterSchemas(catalog, schemasToPopulate);
					}
					catch(Exception ex)
					{
						catalog.ErrorLog.Add(new DBErrorLogEntry("Catalog retrieval", ex.Message, false));
					}
					// what was retrieved is as it is in the database: none of it is a change to export.
					catalog.ResetExportState();
					catalog.SyncSource = SyncSourceType.Database;
					toReturn.Add(catalog);
					this.TaskProgressTaskCompletedHandler();
				}
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}
			return toReturn;
		}


		/// <summary>
		/// Populates the schema specified with the meta-data of the elements specified, retrieved from the database: the driver creates the
		/// tables, views, stored procedures, table valued functions and sequences and adds them to the schema. Problems which don't stop the 
		/// retrieval are logged in the schema's error log.
		/// </summary>
		/// <param name="schemaToPopulate">The schema to populate. It's in its catalog already.</param>
		/// <param name="elementsToRetrieve">The names of the elements to retrieve.</param>
		protected abstract void PopulateSchema(DBSchema schemaToPopulate, DBSchemaElementNameContainer elementsToRetrieve);


		/// <summary>
		/// Populates what spans the schemas of the catalog specified, after all its schemas have been populated, e.g. the unique constraints,
		/// the foreign key constraints (also those which refer to a table in another schema of the catalog) and the comments of the elements
		/// retrieved. Does nothing by default.
		/// </summary>
		/// <param name="catalogToPopulate">The catalog, with its populated schemas.</param>
		/// <param name="elementsRetrieved">The names of the elements retrieved, per schema.</param>
		protected virtual void PopulateCatalogAfterSchemas(DBCatalog catalogToPopulate, List<DBSchemaElementNameContainer> elementsRetrieved)
		{
		}


		/// <summary>
		/// Reads the names of the elements the database holds, with the connection elements of this driver: per catalog, per schema the names
		/// of the tables, views, stored procedures, table valued functions and sequences, e.g. for the user to pick the elements to populate
		/// the catalogs with from.
		/// </summary>
		/// <returns>the names of the elements, per schema, per catalog name, in the form PopulateCatalogs takes them</returns>
		public abstract Dictionary<string, List<DBSchemaElementNameContainer>> RetrieveAllElementNames();
		#endregion


		#region Connection related methods
		/// <summary>
		/// Constructs the connection string to connect to the database from the connection elements specified.
		/// </summary>
		/// <param name="connectionElements">The connection elements.</param>
		/// <returns>the connection string</returns>
		public abstract string ConstructConnectionString(Dictionary<ConnectionElement, string> connectionElements);


		/// <summary>
		/// Gets the connection string to connect to the database, constructed from the connection elements of this driver.
		/// </summary>
		public string GetConnectionStringToUse()
		{
			return this.ConstructConnectionString(_connectionElements);
		}


		/// <summary>
		/// Sets the connection elements of this driver to a copy of the elements specified.
		/// </summary>
		/// <param name="connectionElements">The connection elements.</param>
		public void SetConnectionElements(Dictionary<ConnectionElement, string> connectionElements)
		{
			_connectionElements = connectionElements == null ? new Dictionary<ConnectionElement, string>() : new Dictionary<ConnectionElement, string>(connectionElements);
		}


		/// <summary>
		/// Executes the SQL specified on the database, with the connection elements of this driver. In batch mode the SQL is split into 
		/// queries at the lines which only contain 'GO', each executed separately; otherwise the SQL is executed as one query. An error in a
		/// query is recorded in its result and stops the execution; with a transaction, the transaction is then rolled back.
		/// </summary>
		/// <param name="cancellationToken">The token to cancel the execution with. Can be null.</param>
		/// <param name="sqlQueriesToExecute">The SQL to execute.</param>
		/// <param name="activeCatalog">The catalog to execute the SQL in. If empty, or if the database doesn't support multiple catalogs (its catalog
		/// is the database connected to), the catalog of the connection is used.</param>
		/// <param name="useTransaction">if set to true, the queries are executed in a transaction, which is committed if all succeed.</param>
		/// <param name="isBatch">if set to true, the SQL is executed as a batch of queries, otherwise as a single query.</param>
		/// <returns>the results of the execution</returns>
		public virtual SqlExecutionResult ExecuteSqlString(QueryExecutionCancellationToken cancellationToken, string sqlQueriesToExecute, string activeCatalog, bool useTransaction, bool isBatch)
		{
			var toReturn = new SqlExecutionResult();
			var queries = isBatch ? Regex.Split(sqlQueriesToExecute ?? string.Empty, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(q => !string.IsNullOrWhiteSpace(q)).ToList()
								  : new List<string> { sqlQueriesToExecute ?? string.Empty };
			try
			{
				using(var connection = this.GetDbProviderFactory().CreateConnection())
				{
					connection.ConnectionString = this.GetConnectionStringToUse();
					connection.Open();
					if(!string.IsNullOrEmpty(activeCatalog) && this.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsMultipleCatalogs))
					{
						connection.ChangeDatabase(activeCatalog);
					}
					var transaction = useTransaction ? connection.BeginTransaction() : null;
					bool allSucceeded = true;
					foreach(var query in queries)
					{
						if((cancellationToken != null) && cancellationToken.IsAborted)
						{
							allSucceeded = false;
							break;
						}
						var queryResult = new SqlQueryExecutionResult(query);
						toReturn.QueryResults.Add(queryResult);
						if(!ExecuteQuery(connection, transaction, cancellationToken, queryResult))
						{
							allSucceeded = false;
							break;
						}
					}
					if(transaction != null)
					{
						if(allSucceeded)
						{
							transaction.Commit();
						}
						else
						{
							transaction.Rollback();
						}
					}
				}
			}
			catch(Exception ex)
			{
				toReturn.ExceptionCaughtDuringExecution = ex;
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the ADO.NET provider factory to connect to the database with.
		/// </summary>
		protected abstract DbProviderFactory GetDbProviderFactory();


		/// <summary>
		/// Executes the query of the result specified and stores its resultsets and message in it.
		/// </summary>
		/// <returns>true if the query succeeded, false if it threw an exception, which is stored in the result</returns>
		private static bool ExecuteQuery(DbConnection connection, DbTransaction transaction, QueryExecutionCancellationToken cancellationToken, SqlQueryExecutionResult queryResult)
		{
			using(var command = connection.CreateCommand())
			{
				command.CommandText = queryResult.Query;
				command.Transaction = transaction;
				cancellationToken?.SetActiveCommand(command);
				try
				{
					using(var reader = command.ExecuteReader())
					{
						while(!reader.IsClosed)
						{
							var schemaTable = reader.GetSchemaTable();
							if(schemaTable == null)
							{
								// no resultset, e.g. the result of an update statement.
								if(!reader.NextResult())
								{
									break;
								}
								continue;
							}
							queryResult.SchemaTables.Add(schemaTable);
							var resultsetTable = new DataTable();
							// Load reads the resultset and moves the reader to the next one; after the last resultset it closes the reader.
							resultsetTable.Load(reader);
							queryResult.ResultsetTables.Add(resultsetTable);
						}
						queryResult.Message = string.Format("Query executed. Number of rows affected: {0}. Number of resultsets: {1}", reader.RecordsAffected < 0 ? 0 : reader.RecordsAffected, 
															queryResult.ResultsetTables.Count);
					}
					return true;
				}
				catch(Exception ex)
				{
					queryResult.ExceptionCaughtDuringExecution = ex;
					return false;
				}
				finally
				{
					cancellationToken?.SetActiveCommand(null);
				}
			}
		}


		/// <summary>
		/// Creates the object which collects the connection elements of this driver in a property editor.
		/// </summary>
		public virtual ConnectionDataBase CreateConnectionDataCollector()
		{
			return new ConnectionDataBase(this);
		}


		/// <summary>
		/// Gets the description of the database the driver connects to, e.g. for the root of a tree with its elements.
		/// </summary>
		public virtual string GetTargetDescription()
		{
			string initialCatalog;
			if(_connectionElements.TryGetValue(ConnectionElement.InitialCatalog, out initialCatalog) && !string.IsNullOrEmpty(initialCatalog))
			{
				return string.Format("{0} ({1})", this.DBDriverType, initialCatalog);
			}
			return this.DBDriverType;
		}


		/// <summary>
		/// Resets the state this instance gathered for a connection: the connection elements and the default values for parameters.
		/// </summary>
		public virtual void Reset()
		{
			_connectionElements = new Dictionary<ConnectionElement, string>();
			_defaultValuePerTypeForParameters = new Dictionary<Type, object>();
		}


		/// <summary>
		/// Creates a copy of this driver, with its own connection elements and default values for parameters.
		/// </summary>
		public object Clone()
		{
			var toReturn = (DBDriverBase)this.MemberwiseClone();
			toReturn._connectionElements = new Dictionary<ConnectionElement, string>(_connectionElements);
			toReturn._defaultValuePerTypeForParameters = new Dictionary<Type, object>(_defaultValuePerTypeForParameters);
			return toReturn;
		}
		#endregion


		#region Type related methods
		/// <summary>
		/// Converts the db type specified to its name.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		/// <returns>the name of the type, or the empty string if the type is unknown</returns>
		public string ConvertDBTypeToString(int dbType)
		{
			return ((dbType < 0) || (dbType >= this.DBTypesAsString.Length)) ? string.Empty : (this.DBTypesAsString[dbType] ?? string.Empty);
		}


		/// <summary>
		/// Converts the name of a db type to the db type, case insensitive.
		/// </summary>
		/// <param name="dbTypeName">Name of the db type.</param>
		/// <returns>the db type, or -1 if the name is unknown</returns>
		public int ConvertStringToDBType(string dbTypeName)
		{
			return Array.FindIndex(this.DBTypesAsString, s => string.Equals(s, dbTypeName, StringComparison.OrdinalIgnoreCase));
		}


		/// <summary>
		/// Converts the db type specified to the .NET type its values are read as.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		/// <returns>the .NET type, or null if the type is unknown</returns>
		public Type ConvertDBTypeToNETType(int dbType)
		{
			return ((dbType < 0) || (dbType >= this.DBTypesAsNETType.Length)) ? null : this.DBTypesAsNETType[dbType];
		}


		/// <summary>
		/// Converts the db type specified to the .NET type its values are read as, for a field with the precision and scale specified: drivers
		/// whose numeric types are read as a .NET type which depends on these (e.g. a NUMBER(p, s)) override this. By default the .NET type of
		/// the db type.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		/// <returns>the .NET type, or null if the type is unknown</returns>
		public virtual Type ConvertDBTypeToNETType(int dbType, int precision, int scale)
		{
			return ConvertDBTypeToNETType(dbType);
		}


		/// <summary>
		/// Determines whether a field of the db type specified requires a value at insert time. True, unless the driver knows the database 
		/// fills in values of the type itself.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		public virtual bool DBTypeRequiresInsertValue(int dbType)
		{
			return true;
		}


		/// <summary>
		/// Determines whether the db type specified is a numeric type. False, unless the driver knows the type is numeric.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		public virtual bool DBTypeIsNumeric(int dbType)
		{
			return false;
		}


		/// <summary>
		/// Converts the db type specified to the name of the type of the ADO.NET provider its parameters are of, from DBTypesAsProviderType.
		/// </summary>
		/// <param name="dbType">The db type.</param>
		/// <returns>the name of the provider type, or the empty string if the type is unknown</returns>
		public virtual string DBType2DBNETProviderType(int dbType)
		{
			return ((dbType < 0) || (dbType >= this.DBTypesAsProviderType.Length)) ? string.Empty : (this.DBTypesAsProviderType[dbType] ?? string.Empty);
		}


		/// <summary>
		/// Gets the db type definitions compatible with the .NET type specified, for the length, precision and scale specified, from the
		/// conversions of this driver: the type with the name specified first, then in the order of the conversions' sort order.
		/// </summary>
		/// <param name="netType">The .NET type.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		/// <param name="length">The length.</param>
		/// <param name="preferredDBTypeName">Name of the db type to prefer. Can be empty.</param>
		/// <returns>the compatible type definitions, empty if there are none</returns>
		public IEnumerable<DBTypeDefinition> GetCompatibleDBTypeDefinitionsForNetType(Type netType, int precision, int scale, int length, string preferredDBTypeName)
		{
			if(netType == null)
			{
				return new List<DBTypeDefinition>();
			}
			return this.NETToDBTypeConversions.Where(c => (c.NETType == netType) && ((c.LengthFilter == null) || c.LengthFilter(length)) &&
														  ((c.PrecisionFilter == null) || c.PrecisionFilter(precision)) && ((c.ScaleFilter == null) || c.ScaleFilter(scale)))
											  .OrderBy(c => string.Equals(this.ConvertDBTypeToString(c.DBType), preferredDBTypeName, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
											  .ThenBy(c => c.SortOrder)
											  .Select(c => new DBTypeDefinition()
													{
														DBType = c.DBType,
														DBTypeAsString = this.ConvertDBTypeToString(c.DBType),
														DBTypeAsNETType = this.ConvertDBTypeToNETType(c.DBType, c.PrecisionOverride >= 0 ? c.PrecisionOverride : precision, c.ScaleOverride >= 0 ? c.ScaleOverride : scale) ?? netType,
														Length = c.LengthOverride >= 0 ? c.LengthOverride : length,
														Precision = c.PrecisionOverride >= 0 ? c.PrecisionOverride : precision,
														Scale = c.ScaleOverride >= 0 ? c.ScaleOverride : scale,
														RequiresInsertValue = this.DBTypeRequiresInsertValue(c.DBType)
													})
											  .ToList();
		}


		/// <summary>
		/// Updates the sort order of the .NET type to db type conversions with the preferences specified. Drivers with several db types for 
		/// a .NET type (variable / fixed length, natural / non-natural character types, decimal / currency) reorder their conversions here.
		/// </summary>
		/// <param name="preferVariableLengthTypes">if set to true, variable length types are preferred over fixed length types.</param>
		/// <param name="preferNaturalCharacterTypes">if set to true, natural (unicode) character types are preferred.</param>
		/// <param name="preferDecimalOverCurrencyTypes">if set to true, decimal types are preferred over currency types.</param>
		public virtual void UpdateSortOrderPerDBType(bool preferVariableLengthTypes, bool preferNaturalCharacterTypes, bool preferDecimalOverCurrencyTypes)
		{
		}


		/// <summary>
		/// Initializes this driver for the target framework specified, e.g. to use the types of the framework's ADO.NET provider.
		/// </summary>
		/// <param name="targetFrameworkName">Name of the target framework.</param>
		public virtual void InitializeForSpecificTargetFramework(string targetFrameworkName)
		{
			this.TargetFrameworkName = targetFrameworkName;
		}
		#endregion


		#region Relational model related methods
		/// <summary>
		/// Gets the name of the default schema of the database, e.g. the schema new elements are created in.
		/// </summary>
		public abstract string GetDefaultSchemaName();


		/// <summary>
		/// Gets the system sequences of the database: the sequences which aren't in a schema. None by default.
		/// </summary>
		public virtual List<DBSequence> GetAllSystemSequences()
		{
			return new List<DBSequence>();
		}


		/// <summary>
		/// Creates a new, empty catalog for a relational model created in the designer. Its name is the initial catalog of the connection 
		/// elements, if set.
		/// </summary>
		/// <returns>the new catalog</returns>
		public virtual DBCatalog GetDefaultEmptyCatalog()
		{
			string catalogName;
			if(!_connectionElements.TryGetValue(ConnectionElement.InitialCatalog, out catalogName) || string.IsNullOrEmpty(catalogName))
			{
				catalogName = "Default";
			}
			return new DBCatalog(this.DBDriverID, catalogName) { CreatedByDesigner = true };
		}


		/// <summary>
		/// Creates a new, empty schema with the default schema name, for a relational model created in the designer, and adds it to the 
		/// catalog specified, if any.
		/// </summary>
		/// <param name="containingCatalog">The catalog to add the schema to. Can be null.</param>
		/// <returns>the new schema</returns>
		public DBSchema GetDefaultEmptySchema(DBCatalog containingCatalog)
		{
			var toReturn = new DBSchema(this.GetDefaultSchemaName()) { CreatedByDesigner = true };
			if(containingCatalog != null)
			{
				containingCatalog.Schemas.Add(toReturn);
			}
			return toReturn;
		}


		/// <summary>
		/// Checks whether a foreign key constraint can be created for the field pairs specified (Value1: foreign key field, Value2: primary 
		/// key field): all fields are table fields, the foreign key fields are in one table, the primary key fields are in one table and form
		/// its primary key or one of its unique constraints, and each pair has the same db type.
		/// </summary>
		/// <param name="fieldPairs">The field pairs.</param>
		/// <returns>true if the constraint can be created</returns>
		public virtual bool CheckIfFkConstraintCanBeCreated(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs)
		{
			if((fieldPairs == null) || (fieldPairs.Count <= 0))
			{
				return false;
			}
			var fkFields = fieldPairs.Select(p => p.Value1 as DBTableField).ToList();
			var pkFields = fieldPairs.Select(p => p.Value2 as DBTableField).ToList();
			if(fkFields.Any(f => (f == null) || (f.ParentTable == null)) || pkFields.Any(f => (f == null) || (f.ParentTable == null)))
			{
				return false;
			}
			if((fkFields.Select(f => f.ParentTable).Distinct().Count() != 1) || (pkFields.Select(f => f.ParentTable).Distinct().Count() != 1))
			{
				return false;
			}
			var pkSide = pkFields[0].ParentTable;
			var referencedSet = new HashSet<DBTableField>(pkFields);
			bool referencesKey = referencedSet.SetEquals(pkSide.PrimaryKeyFields) || pkSide.UniqueConstraints.Any(uc => referencedSet.SetEquals(uc.Fields));
			return referencesKey && fieldPairs.All(p => p.Value1.TypeDefinition.DBType == p.Value2.TypeDefinition.DBType);
		}
		#endregion


		#region Private methods
		/// <summary>
		/// Gets the callback of the kind specified from the callbacks specified, or a callback which does nothing.
		/// </summary>
		private static TDelegate GetCallBack<TDelegate>(Dictionary<ProgressCallBack, object> callBacks, ProgressCallBack kind)
			where TDelegate : class
		{
			object callBack;
			if((callBacks != null) && callBacks.TryGetValue(kind, out callBack) && (callBack is TDelegate))
			{
				return (TDelegate)callBack;
			}
			Delegate toReturn;
			if(typeof(TDelegate) == typeof(Action<int>))
			{
				toReturn = (Action<int>)(i => { });
			}
			else if(typeof(TDelegate) == typeof(Action<string>))
			{
				toReturn = (Action<string>)(s => { });
			}
			else
			{
				toReturn = (Action)(() => { });
			}
			return toReturn as TDelegate;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the ID of this driver, which identifies the database type in projects.
		/// </summary>
		public abstract string DBDriverID { get; }

		/// <summary>
		/// Gets the name of the database type of this driver, e.g. 'SQL Server'.
		/// </summary>
		public abstract string DBDriverType { get; }

		/// <summary>
		/// Gets the vendor (developer) of this driver. Empty by default.
		/// </summary>
		public virtual string DBDriverVendor
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the version of this driver. Empty by default.
		/// </summary>
		public virtual string DBDriverVersion
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the copyright message of this driver. Empty by default.
		/// </summary>
		public virtual string DBDriverCopyright
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets or sets the time in seconds a command the drivers execute to retrieve meta-data may take. 30 by default.
		/// </summary>
		public static int CommandTimeOut { get; set; } = 30;

		/// <summary>
		/// Gets the callback which sets the number of tasks, while catalogs are populated. A callback which does nothing if none was given.
		/// </summary>
		protected Action<int> TaskProgressInitHandler { get; private set; }

		/// <summary>
		/// Gets the callback which reports the start of a task, with its description, while catalogs are populated.
		/// </summary>
		protected Action<string> TaskProgressTaskStartHandler { get; private set; }

		/// <summary>
		/// Gets the callback which reports that a task is completed, while catalogs are populated.
		/// </summary>
		protected Action TaskProgressTaskCompletedHandler { get; private set; }

		/// <summary>
		/// Gets the callback which sets the number of subtasks of the current task, while catalogs are populated.
		/// </summary>
		protected Action<int> SubTaskProgressInitHandler { get; private set; }

		/// <summary>
		/// Gets the callback which reports the start of a subtask, with its description, while catalogs are populated.
		/// </summary>
		protected Action<string> SubTaskProgressTaskStartHandler { get; private set; }

		/// <summary>
		/// Gets the callback which reports that a subtask is completed, while catalogs are populated.
		/// </summary>
		protected Action SubTaskProgressTaskCompletedHandler { get; private set; }

		/// <summary>
		/// Gets the names of the db types, indexed by db type.
		/// </summary>
		public string[] DBTypesAsString { get; private set; }

		/// <summary>
		/// Gets the .NET types of the db types, indexed by db type.
		/// </summary>
		protected Type[] DBTypesAsNETType { get; private set; }

		/// <summary>
		/// Gets the names of the types of the ADO.NET provider the parameters of the db types are of, indexed by db type.
		/// </summary>
		protected string[] DBTypesAsProviderType { get; private set; }

		/// <summary>
		/// Gets the conversions from .NET types to db types.
		/// </summary>
		public List<NETToDBTypeConversion> NETToDBTypeConversions { get; private set; }

		/// <summary>
		/// Gets the functionality aspects the database supports.
		/// </summary>
		public HashSet<RdbmsFunctionalityAspect> RdbmsFunctionalityAspects { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the database supports more than one schema.
		/// </summary>
		public bool SupportsMultipleSchemas
		{
			get { return this.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSchemas); }
		}

		/// <summary>
		/// Gets the connection elements of this driver.
		/// </summary>
		public Dictionary<ConnectionElement, string> ConnectionElements
		{
			get { return _connectionElements; }
		}

		/// <summary>
		/// Gets the default values per .NET type for the parameters of stored procedures which are called to retrieve their resultsets.
		/// </summary>
		public Dictionary<Type, object> DefaultValuePerTypeForParameters
		{
			get { return _defaultValuePerTypeForParameters; }
		}

		/// <summary>
		/// Gets the name of the target framework this driver is initialized for.
		/// </summary>
		protected string TargetFrameworkName { get; private set; }
		#endregion
	}
}
