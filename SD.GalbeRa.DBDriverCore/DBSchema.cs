using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A schema in a catalog. Contains the tables, views, stored procedures, table valued functions and sequences owned by the schema.
	/// </summary>
	public class DBSchema : DBElementBase, IExcludable, ISyncable, INotifyPropertyChanged
	{
		#region Events
		/// <summary>
		/// Raised when a sync source property changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBSchemaChangeType> _schemaOwner;
		private readonly CommandifiedMember<SyncSourceType, DBSchemaChangeType> _syncSource;
		private readonly CommandifiedMember<SyncSourceType?, DBSchemaChangeType> _localOverrideSyncSource;
		private readonly CommandifiedList<DBTable> _tables;
		private readonly CommandifiedList<DBView> _views;
		private readonly CommandifiedList<DBStoredProcedure> _storedProcedures;
		private readonly CommandifiedList<DBTableValuedFunction> _tableValuedFunctions;
		private readonly CommandifiedList<DBSequence> _sequences;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="schemaOwner">The name of the schema (its owner).</param>
		public DBSchema(string schemaOwner)
		{
			this.ErrorLog = new List<DBErrorLogEntry>();
			_schemaOwner = new CommandifiedMember<string, DBSchemaChangeType>("SchemaOwner", DBSchemaChangeType.Name, schemaOwner ?? string.Empty);
			_schemaOwner.ValueChanged += (s, e) =>
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnElementChanged(DBSchemaChangeType.Name, this);
				};
			_syncSource = new CommandifiedMember<SyncSourceType, DBSchemaChangeType>("SyncSource", DBSchemaChangeType.SyncSourceChanged, SyncSourceType.NotSet);
			_syncSource.ValueChanged += (s, e) => this.OnSyncSourceChanged();
			_localOverrideSyncSource = new CommandifiedMember<SyncSourceType?, DBSchemaChangeType>("LocalOverrideSyncSource", DBSchemaChangeType.SyncSourceChanged, null);
			_localOverrideSyncSource.ValueChanged += (s, e) => this.OnSyncSourceChanged();
			_tables = this.CreateChildList<DBTable>();
			_views = this.CreateChildList<DBView>();
			_storedProcedures = this.CreateChildList<DBStoredProcedure>();
			_tableValuedFunctions = this.CreateChildList<DBTableValuedFunction>();
			_sequences = this.CreateChildList<DBSequence>();
		}


		#region Searching
		/// <summary>
		/// Finds the table with the name specified, case sensitive.
		/// </summary>
		public DBTable FindTableByName(string tableName)
		{
			return this.FindTableByName(tableName, false);
		}


		/// <summary>
		/// Finds the table with the name specified.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public DBTable FindTableByName(string tableName, bool caseInsensitive)
		{
			return FindByName(_tables, tableName, caseInsensitive);
		}


		/// <summary>
		/// Finds the view with the name specified, case sensitive.
		/// </summary>
		public DBView FindViewByName(string viewName)
		{
			return this.FindViewByName(viewName, false);
		}


		/// <summary>
		/// Finds the view with the name specified.
		/// </summary>
		/// <param name="viewName">Name of the view.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public DBView FindViewByName(string viewName, bool caseInsensitive)
		{
			return FindByName(_views, viewName, caseInsensitive);
		}


		/// <summary>
		/// Finds the stored procedure with the name specified, case sensitive.
		/// </summary>
		public DBStoredProcedure FindStoredProcedureByName(string procedureName)
		{
			return this.FindStoredProcedureByName(procedureName, false);
		}


		/// <summary>
		/// Finds the stored procedure with the name specified.
		/// </summary>
		/// <param name="procedureName">Name of the stored procedure.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public DBStoredProcedure FindStoredProcedureByName(string procedureName, bool caseInsensitive)
		{
			return FindByName(_storedProcedures, procedureName, caseInsensitive);
		}


		/// <summary>
		/// Finds the table valued function with the name specified, case sensitive.
		/// </summary>
		public DBTableValuedFunction FindTableValuedFunctionByName(string functionName)
		{
			return this.FindTableValuedFunctionByName(functionName, false);
		}


		/// <summary>
		/// Finds the table valued function with the name specified.
		/// </summary>
		/// <param name="functionName">Name of the table valued function.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public DBTableValuedFunction FindTableValuedFunctionByName(string functionName, bool caseInsensitive)
		{
			return FindByName(_tableValuedFunctions, functionName, caseInsensitive);
		}


		/// <summary>
		/// Finds the sequence with the name specified, case sensitive.
		/// </summary>
		public DBSequence FindSequenceByName(string sequenceName)
		{
			return this.FindSequenceByName(sequenceName, false);
		}


		/// <summary>
		/// Finds the sequence with the name specified.
		/// </summary>
		/// <param name="sequenceName">Name of the sequence.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public DBSequence FindSequenceByName(string sequenceName, bool caseInsensitive)
		{
			return FindByName(_sequences, sequenceName, caseInsensitive);
		}


		/// <summary>
		/// Gets the table with the name specified (case insensitive), or creates it as a new table if it doesn't exist.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		public DBTable GetOrCreateTable(string tableName)
		{
			var toReturn = this.FindTableByName(tableName, true);
			if(toReturn == null)
			{
				toReturn = new DBTable(tableName) { CreatedByDesigner = true };
				_tables.Add(toReturn);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the sequence with the name specified (case insensitive), or creates it as a new sequence if it doesn't exist.
		/// </summary>
		/// <param name="sequenceName">Name of the sequence.</param>
		public DBSequence GetOrCreateSequence(string sequenceName)
		{
			var toReturn = this.FindSequenceByName(sequenceName, true);
			if(toReturn == null)
			{
				toReturn = new DBSequence(this, sequenceName) { CreatedByDesigner = true };
				_sequences.Add(toReturn);
			}
			return toReturn;
		}


		/// <summary>
		/// Moves this schema to the catalog specified: it's removed from its current catalog and added to the new one.
		/// </summary>
		/// <param name="newCatalog">The new catalog.</param>
		public void MoveToNewCatalog(DBCatalog newCatalog)
		{
			var currentCatalog = this.ParentCatalog;
			if((currentCatalog != null) && (currentCatalog != newCatalog))
			{
				currentCatalog.Schemas.Remove(this);
			}
			if((newCatalog != null) && !newCatalog.Schemas.Contains(this))
			{
				newCatalog.Schemas.Add(this);
			}
		}


		/// <summary>
		/// Excludes this schema and its elements: it's removed from its catalog and marked as removed.
		/// </summary>
		public void Exclude()
		{
			var catalog = this.ParentCatalog;
			if(catalog != null)
			{
				catalog.Schemas.Remove(this);
			}
			this.MarkElementAsRemoved();
		}


		/// <summary>
		/// Gets all elements in this schema which can be the target of a mapping.
		/// </summary>
		internal IEnumerable<IProjectElementMapTargetElement> GetAllMappableTargets()
		{
			var tvfs = _tableValuedFunctions.ToListSafe();
			var procs = _storedProcedures.ToListSafe();
			return _tables.ToListSafe().Cast<IProjectElementMapTargetElement>()
						  .Concat(_views.ToListSafe())
						  .Concat(procs)
						  .Concat(procs.SelectMany(p => p.Resultsets.ToListSafe()))
						  .Concat(tvfs)
						  .Concat(tvfs.Where(t => t.Resultset != null).Select(t => t.Resultset))
						  .ToList();
		}


		/// <summary>
		/// Gets the names of all elements in this schema.
		/// </summary>
		internal DBSchemaElementNameContainer GetAllElementNames()
		{
			var toReturn = new DBSchemaElementNameContainer(this.SchemaOwner) { SchemaSyncSourceType = this.EffectiveSyncSource };
			toReturn.TableNames.AddRange(_tables.Select(t => new DBElementName(t.Name)));
			toReturn.ViewNames.AddRange(_views.Select(v => new DBElementName(v.Name)));
			toReturn.StoredProcedureNames.AddRange(_storedProcedures.Select(p => new DBElementName(p.Name) { PerformPostProcessing = p.Resultsets.Count > 0 }));
			toReturn.TableValuedFunctionNames.AddRange(_tableValuedFunctions.Select(t => new DBElementName(t.Name)));
			toReturn.SequenceNames.AddRange(_sequences.Select(s => new DBElementName(s.Name)));
			return toReturn;
		}


		/// <summary>
		/// Gets this schema and the elements in it of the type specified. Primary key constraints are reported as their table.
		/// </summary>
		internal IEnumerable<DBElementBase> GetAllElementsOfType(DBElementType typeOfElements)
		{
			var toReturn = new List<DBElementBase>();
			var tables = _tables.ToListSafe();
			if(typeOfElements.HasFlag(DBElementType.Schema))
			{
				toReturn.Add(this);
			}
			if(typeOfElements.HasFlag(DBElementType.Table))
			{
				toReturn.AddRange(tables);
			}
			if(typeOfElements.HasFlag(DBElementType.TableField))
			{
				toReturn.AddRange(tables.SelectMany(t => t.Fields.ToListSafe()));
			}
			if(typeOfElements.HasFlag(DBElementType.PrimaryKeyConstraint))
			{
				toReturn.AddRange(tables.Where(t => t.PrimaryKeyFields.Count > 0 && !typeOfElements.HasFlag(DBElementType.Table)));
			}
			if(typeOfElements.HasFlag(DBElementType.ForeignKeyConstraint))
			{
				toReturn.AddRange(tables.SelectMany(t => t.ForeignKeyConstraints.ToListSafe()));
			}
			if(typeOfElements.HasFlag(DBElementType.UniqueConstraint))
			{
				toReturn.AddRange(tables.SelectMany(t => t.UniqueConstraints.ToListSafe()));
			}
			if(typeOfElements.HasFlag(DBElementType.View))
			{
				toReturn.AddRange(_views.ToListSafe());
			}
			if(typeOfElements.HasFlag(DBElementType.StoredProcedure))
			{
				toReturn.AddRange(_storedProcedures.ToListSafe());
			}
			if(typeOfElements.HasFlag(DBElementType.TableValuedFunction))
			{
				toReturn.AddRange(_tableValuedFunctions.ToListSafe());
			}
			if(typeOfElements.HasFlag(DBElementType.Resultset))
			{
				toReturn.AddRange(_storedProcedures.ToListSafe().SelectMany(p => p.Resultsets.ToListSafe()));
				toReturn.AddRange(_tableValuedFunctions.ToListSafe().Where(t => t.Resultset != null).Select(t => t.Resultset));
			}
			if(typeOfElements.HasFlag(DBElementType.Sequence))
			{
				toReturn.AddRange(_sequences.ToListSafe());
			}
			return toReturn;
		}


		/// <summary>
		/// Removes the elements marked for deletion from this schema and its tables.
		/// </summary>
		/// <returns>true if anything was removed</returns>
		internal bool RemoveElementsMarkedForDeletion()
		{
			bool toReturn = false;
			foreach(var table in _tables.ToListSafe())
			{
				if(table.MarkedForDeletion)
				{
					_tables.Remove(table);
					toReturn = true;
					continue;
				}
				toReturn |= table.RemoveElementsMarkedForDeletion();
			}
			toReturn |= RemoveMarked(_views);
			toReturn |= RemoveMarked(_storedProcedures);
			toReturn |= RemoveMarked(_tableValuedFunctions);
			toReturn |= RemoveMarked(_sequences);
			return toReturn;
		}


		/// <summary>
		/// Removes the elements marked for deletion from the list specified.
		/// </summary>
		internal static bool RemoveMarked<T>(CommandifiedList<T> list)
			where T : DBElementBase
		{
			var toRemove = list.Where(e => e.MarkedForDeletion).ToList();
			foreach(var element in toRemove)
			{
				list.Remove(element);
			}
			return toRemove.Count > 0;
		}


		/// <summary>
		/// Finds the element with the name specified in the list specified.
		/// </summary>
		private static T FindByName<T>(IEnumerable<T> toSearch, string name, bool caseInsensitive)
			where T : DBSchemaElement
		{
			var comparison = caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return toSearch.FirstOrDefault(e => string.Equals(e.Name, name, comparison));
		}
		#endregion


		#region Serialization
		/// <summary>
		/// Writes this schema and its elements as Schema element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Schema");
			writer.WriteAttributeString("Name", this.SchemaOwner);
			this.WriteBaseAttributes(writer);
			writer.WriteOptionalAttributeString("SyncSource", _syncSource.MemberValue, XmlConvert.ToString((int)_syncSource.MemberValue));
			if(_localOverrideSyncSource.MemberValue.HasValue)
			{
				writer.WriteAttributeString("LocalOverrideSyncSource", XmlConvert.ToString((int)_localOverrideSyncSource.MemberValue.Value));
			}
			DBCatalog.WriteOptionalDate(writer, "LastSyncWithDatabaseUTC", this.LastSyncWithDatabaseUTC);
			DBCatalog.WriteOptionalDate(writer, "LastSyncWithModelUTC", this.LastSyncWithModelUTC);
			this.WriteCustomProperties(writer);
			// sequences first, so they're known when the default sequences of fields are resolved.
			foreach(var sequence in _sequences.OrderBy(s => s.Name, StringComparer.Ordinal))
			{
				sequence.WriteToXml(writer);
			}
			foreach(var table in _tables.OrderBy(t => t.Name, StringComparer.Ordinal))
			{
				table.WriteToXml(writer);
			}
			foreach(var view in _views.OrderBy(v => v.Name, StringComparer.Ordinal))
			{
				view.WriteToXml(writer);
			}
			foreach(var procedure in _storedProcedures.OrderBy(p => p.Name, StringComparer.Ordinal))
			{
				procedure.WriteToXml(writer);
			}
			foreach(var function in _tableValuedFunctions.OrderBy(f => f.Name, StringComparer.Ordinal))
			{
				function.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Schema element the reader is positioned on into this schema. References to other elements are resolved by the actions
		/// added to referencesToResolve, after the whole catalog has been read.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance, List<Action> referencesToResolve)
		{
			_schemaOwner.SetInitialValue(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			_syncSource.SetInitialValue(reader.GetOptionalAttribute("SyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), SyncSourceType.NotSet));
			_localOverrideSyncSource.SetInitialValue(reader.GetOptionalAttribute<SyncSourceType?>("LocalOverrideSyncSource", s => (SyncSourceType)XmlConvert.ToInt32(s), null));
			this.LastSyncWithDatabaseUTC = DBCatalog.ReadOptionalDate(reader, "LastSyncWithDatabaseUTC");
			this.LastSyncWithModelUTC = DBCatalog.ReadOptionalDate(reader, "LastSyncWithModelUTC");
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					switch(subReader.LocalName)
					{
						case "CustomProperties":
							this.ReadCustomProperties(subReader);
							break;
						case "Sequence":
							var sequence = new DBSequence(this);
							sequence.ReadFromXml(subReader);
							_sequences.Add(sequence);
							break;
						case "Table":
							var table = new DBTable(string.Empty);
							_tables.Add(table);
							table.ReadFromXml(subReader, driverInstance, referencesToResolve);
							break;
						case "View":
							var view = new DBView(string.Empty);
							_views.Add(view);
							view.ReadFromXml(subReader, driverInstance);
							break;
						case "StoredProcedure":
							var procedure = new DBStoredProcedure(string.Empty);
							_storedProcedures.Add(procedure);
							procedure.ReadFromXml(subReader, driverInstance);
							break;
						case "TableValuedFunction":
							var function = new DBTableValuedFunction(string.Empty);
							_tableValuedFunctions.Add(function);
							function.ReadFromXml(subReader, driverInstance);
							break;
					}
				}
			}
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Reports a change of the sync source.
		/// </summary>
		private void OnSyncSourceChanged()
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SyncSource"));
			this.OnElementChanged(DBSchemaChangeType.SyncSourceChanged, this);
		}


		/// <summary>
		/// Reports the change of the marked for deletion flag.
		/// </summary>
		protected override void OnMarkedForDeletionChanged()
		{
			this.OnElementChanged(DBSchemaChangeType.MarkedForDeletion, this);
		}


		/// <summary>
		/// Gets the child elements of this schema.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _tables.ToListSafe().Cast<DBElementBase>().Concat(_views.ToListSafe()).Concat(_storedProcedures.ToListSafe())
						  .Concat(_tableValuedFunctions.ToListSafe()).Concat(_sequences.ToListSafe()).ToList();
		}


		/// <summary>
		/// Returns the name of the schema.
		/// </summary>
		public override string ToString()
		{
			return this.SchemaOwner;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the schema (its owner).
		/// </summary>
		public string SchemaOwner
		{
			get { return _schemaOwner.MemberValue; }
			set { _schemaOwner.MemberValue = value; }
		}

		/// <summary>
		/// Gets the catalog containing this schema.
		/// </summary>
		public DBCatalog ParentCatalog
		{
			get { return this.ContainingElement as DBCatalog; }
		}

		/// <summary>
		/// Gets the full name of the schema including the catalog: catalog.schema
		/// </summary>
		public string FullNameWithCatalog
		{
			get { return this.ParentCatalog == null ? this.SchemaOwner : this.ParentCatalog.CatalogName + "." + this.SchemaOwner; }
		}

		/// <summary>
		/// Gets the full name of the schema including the catalog as used in xml: catalog:schema
		/// </summary>
		public string FullNameForXmlWithCatalog
		{
			get { return (this.ParentCatalog == null ? string.Empty : this.ParentCatalog.CatalogName) + ":" + this.SchemaOwner; }
		}

		/// <summary>
		/// Gets the tables of this schema.
		/// </summary>
		public CommandifiedList<DBTable> Tables
		{
			get { return _tables; }
		}

		/// <summary>
		/// Gets the views of this schema.
		/// </summary>
		public CommandifiedList<DBView> Views
		{
			get { return _views; }
		}

		/// <summary>
		/// Gets the stored procedures of this schema.
		/// </summary>
		public CommandifiedList<DBStoredProcedure> StoredProcedures
		{
			get { return _storedProcedures; }
		}

		/// <summary>
		/// Gets the table valued functions of this schema.
		/// </summary>
		public CommandifiedList<DBTableValuedFunction> TableValuedFunctions
		{
			get { return _tableValuedFunctions; }
		}

		/// <summary>
		/// Gets the sequences of this schema.
		/// </summary>
		public CommandifiedList<DBSequence> Sequences
		{
			get { return _sequences; }
		}

		/// <summary>
		/// Gets the error log of the retrieval of this schema's meta-data from the database.
		/// </summary>
		public List<DBErrorLogEntry> ErrorLog { get; private set; }

		/// <summary>
		/// Gets or sets the sync source of this schema.
		/// </summary>
		public SyncSourceType SyncSource
		{
			get { return _syncSource.MemberValue; }
			set { _syncSource.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets the local override of the sync source of this schema. Null if not overridden.
		/// </summary>
		public SyncSourceType? LocalOverrideSyncSource
		{
			get { return _localOverrideSyncSource.MemberValue; }
			set { _localOverrideSyncSource.MemberValue = value; }
		}

		/// <summary>
		/// Gets the sync source in effect: the local override if set, otherwise the sync source.
		/// </summary>
		public SyncSourceType EffectiveSyncSource
		{
			get { return _localOverrideSyncSource.MemberValue ?? _syncSource.MemberValue; }
		}

		/// <summary>
		/// Gets a value indicating whether new elements can be created in this schema: its effective sync source is Model or Mixed.
		/// </summary>
		public bool AllowsNewElements
		{
			get { return (this.EffectiveSyncSource == SyncSourceType.Model) || (this.EffectiveSyncSource == SyncSourceType.Mixed); }
		}

		/// <summary>
		/// Gets or sets the date/time (UTC) of the last sync of this schema with the database.
		/// </summary>
		public DateTime? LastSyncWithDatabaseUTC { get; set; }

		/// <summary>
		/// Gets or sets the date/time (UTC) of the last sync of this schema with the model.
		/// </summary>
		public DateTime? LastSyncWithModelUTC { get; set; }

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.Schema; }
		}
		#endregion
	}
}
