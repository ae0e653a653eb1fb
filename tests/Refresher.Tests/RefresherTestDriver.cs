using System;
using System.Collections.Generic;
using SD.GalbeRa.DBDriverCore;
using Tests.Shared;

namespace Refresher.Tests
{
	/// <summary>
	/// Driver of a database with two db types (0: int, 1: nvarchar) whose tables are described in Tables: per table name the names of its
	/// fields, the first an int primary key, the others nvarchar. It records the connection elements it retrieved the meta-data with. Loaded by
	/// the core from the Drivers folder through its driver.config.
	/// </summary>
	public class RefresherTestDriver : TestDriverBase
	{
		public const string TestDriverID = "5B0C7A1E-3F6D-4A2B-9C8E-1D4F7A6B2C39";

		/// <summary>
		/// The tables of the database, with their field names.
		/// </summary>
		public static readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>();

		public RefresherTestDriver() : base(2)
		{
		}

		protected override void PopulateSchema(DBSchema schemaToPopulate, DBSchemaElementNameContainer elementsToRetrieve)
		{
			this.ConnectionElementsUsed = new Dictionary<ConnectionElement, string>(this.ConnectionElements);
			foreach(var tableName in elementsToRetrieve.TableNames)
			{
				var table = new DBTable(tableName.Name);
				schemaToPopulate.Tables.Add(table);
				var fieldNames = Tables[tableName.Name];
				for(int i = 0; i < fieldNames.Count; i++)
				{
					var typeDefinition = new DBTypeDefinition();
					typeDefinition.SetDBType((i == 0) ? 0 : 1, this, (i == 0) ? 0 : 50, (i == 0) ? 10 : 0, 0);
					var field = new DBTableField(fieldNames[i], typeDefinition);
					field.SetInitialValues(i > 0, false, false, i + 1);
					table.Fields.Add(field);
				}
				table.Fields[0].IsPrimaryKey = true;
			}
		}

		public override string DBDriverID { get { return TestDriverID; } }
		public override string DBDriverType { get { return "RefresherTest"; } }

		/// <summary>
		/// Gets the connection elements the last meta-data retrieval used.
		/// </summary>
		public Dictionary<ConnectionElement, string> ConnectionElementsUsed { get; private set; }
	}
}
