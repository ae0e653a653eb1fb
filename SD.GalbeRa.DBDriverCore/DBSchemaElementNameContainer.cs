using System;
using System.Collections.Generic;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// The names of the elements in a schema, e.g. the elements to retrieve from the database for a schema when catalogs are populated.
	/// </summary>
	public class DBSchemaElementNameContainer
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="schemaName">Name of the schema.</param>
		public DBSchemaElementNameContainer(string schemaName)
		{
			this.SchemaName = schemaName;
			this.SchemaSyncSourceType = SyncSourceType.NotSet;
			this.TableNames = new List<DBElementName>();
			this.ViewNames = new List<DBElementName>();
			this.StoredProcedureNames = new List<DBElementName>();
			this.TableValuedFunctionNames = new List<DBElementName>();
			this.SequenceNames = new List<DBElementName>();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the schema.
		/// </summary>
		public string SchemaName { get; private set; }

		/// <summary>
		/// Gets or sets the effective sync source of the schema in the project, if the names are obtained from a project.
		/// </summary>
		public SyncSourceType SchemaSyncSourceType { get; set; }

		/// <summary>
		/// Gets the names of the tables.
		/// </summary>
		public List<DBElementName> TableNames { get; private set; }

		/// <summary>
		/// Gets the names of the views.
		/// </summary>
		public List<DBElementName> ViewNames { get; private set; }

		/// <summary>
		/// Gets the names of the stored procedures. PerformPostProcessing of a name set to true means the resultsets of the procedure are
		/// retrieved as well.
		/// </summary>
		public List<DBElementName> StoredProcedureNames { get; private set; }

		/// <summary>
		/// Gets the names of the table valued functions.
		/// </summary>
		public List<DBElementName> TableValuedFunctionNames { get; private set; }

		/// <summary>
		/// Gets the names of the sequences.
		/// </summary>
		public List<DBElementName> SequenceNames { get; private set; }
		#endregion
	}


	/// <summary>
	/// The name of an element in a schema, with a flag whether post processing (e.g. retrieving the resultsets of a stored procedure) has
	/// to be performed for it.
	/// </summary>
	public class DBElementName
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name.</param>
		public DBElementName(string name)
		{
			this.Name = name;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the element.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether post processing has to be performed for the element.
		/// </summary>
		public bool PerformPostProcessing { get; set; }
		#endregion
	}
}
