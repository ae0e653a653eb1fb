using System;
using System.Collections.Generic;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// container for the database elements used in import of DB model
	/// </summary>
	[Serializable]
	public class ImportableDBData
	{
		/// <summary>
		/// Initializes a new instance of the 'ImportableDBData' class.
		/// </summary>
		public ImportableDBData()
		{
			this.Sequences = new HashSet<ImportableDBSequence>();
			this.Tables = new HashSet<ImportableDBTable>();
			this.StoredProcedures = new HashSet<ImportableDBStoredProcedure>();
			this.Views = new HashSet<ImportableDBView>();
			this.ForeignKeyConstraints = new List<ImportableDBForeignKeyConstraint>();
		}


		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if this instance is empty; otherwise, <c>false</c>.
		/// </returns>
		public bool IsEmpty()
		{
			// ForeignKeyConstraints are not counted, so data holding only constraints still
			// reports as empty.
			return !this.Sequences.Any() && !this.Tables.Any() && !this.Views.Any() && !this.StoredProcedures.Any();
		}


		/// <summary>
		/// Adds the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		public void Add(ImportableDBTarget target)
		{
			if(target == null)
			{
				return;
			}
			// Each type is added through its own typed overload; any other element type, such as a
			// sequence, is ignored without a message.
			switch(target.ElementType)
			{
				case DBDriverCore.DBElementType.StoredProcedure:
					// If the object's runtime type does not match its ElementType, the cast gives
					// null and the typed overload drops it.
					this.Add(target as ImportableDBStoredProcedure);
					break;
				case DBDriverCore.DBElementType.Table:
					this.Add(target as ImportableDBTable);
					break;
				case DBDriverCore.DBElementType.View:
					this.Add(target as ImportableDBView);
					break;
				case DBDriverCore.DBElementType.Resultset:
					// A resultset is never stored itself; its parent stored procedure is added in
					// its place.
					this.Add(target as ImportableDBResultset);
					break;
			}
		}


		/// <summary>
		/// Adds the specified resultset.
		/// </summary>
		/// <param name="resultset">The resultset.</param>
		public void Add(ImportableDBResultset resultset)
		{
			if(resultset == null)
			{
				return;
			}
			// The call resolves to the stored procedure overload, so a null parent is simply
			// skipped.
			this.Add(resultset.ParentStoredProcedure);
		}


		/// <summary>
		/// Adds the specified table.
		/// </summary>
		/// <param name="table">The table.</param>
		public void Add(ImportableDBTable table)
		{
			if(table == null)
			{
				return;
			}
			// HashSet ignores an instance already present, so adding the same element twice has no
			// effect.
			this.Tables.Add(table);
		}


		/// <summary>
		/// Adds the specified view.
		/// </summary>
		/// <param name="view">The view.</param>
		public void Add(ImportableDBView view)
		{
			if(view == null)
			{
				return;
			}
			this.Views.Add(view);
		}


		/// <summary>
		/// Adds the specified stored procedure.
		/// </summary>
		/// <param name="storedProcedure">The stored procedure.</param>
		public void Add(ImportableDBStoredProcedure storedProcedure)
		{
			if(storedProcedure == null)
			{
				return;
			}
			this.StoredProcedures.Add(storedProcedure);
		}


		/// <summary>
		/// Adds the specified sequence.
		/// </summary>
		/// <param name="sequence">The sequence.</param>
		public void Add(ImportableDBSequence sequence)
		{
			if(sequence == null)
			{
				return;
			}
			this.Sequences.Add(sequence);
		}


		/// <summary>
		/// Adds the specified fk constraint.
		/// </summary>
		/// <param name="fkConstraint">The fk constraint.</param>
		public void Add(ImportableDBForeignKeyConstraint fkConstraint)
		{
			if(fkConstraint == null)
			{
				return;
			}
			// Constraints are kept in a List, so duplicates are not removed, unlike the element
			// sets.
			this.ForeignKeyConstraints.Add(fkConstraint);
		}

		/// <summary>
		/// Gets or sets the driver ID. This is used to determine the DQE to use for an import operation. This is an implementation detail, the ForeignKeyConstraint values are only
		/// specific to a DML driver. 
		/// </summary>
		public string DriverID { get; set; }
		public HashSet<ImportableDBSequence> Sequences { get; private set; }
		public HashSet<ImportableDBTable> Tables { get; private set; }
		public HashSet<ImportableDBView> Views { get; private set; }
		public HashSet<ImportableDBStoredProcedure> StoredProcedures { get; private set; }
		public List<ImportableDBForeignKeyConstraint> ForeignKeyConstraints { get; private set; }
	}
}
