using System.Collections.Generic;
using System.Data.Common;
using SD.GalbeRa.DBDriverCore;

namespace Tests.Shared
{
	/// <summary>
	/// Base of the test projects' database drivers: a database with the db types 0: int and 1: nvarchar, plus the ones the derived driver adds, 
	/// which is connected to by no connection string and whose default schema is dbo.
	/// </summary>
	public abstract class TestDriverBase : DBDriverBase
	{
		protected TestDriverBase(int numberOfDBTypes) : base(numberOfDBTypes)
		{
			this.DBTypesAsString[0] = "int";
			this.DBTypesAsString[1] = "nvarchar";
			this.DBTypesAsNETType[0] = typeof(int);
			this.DBTypesAsNETType[1] = typeof(string);
			this.NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(int), 0));
			this.NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(string), 1));
		}

		public override string ConstructConnectionString(Dictionary<ConnectionElement, string> connectionElements) { return string.Empty; }
		protected override DbProviderFactory GetDbProviderFactory() { return null; }
		public override string GetDefaultSchemaName() { return "dbo"; }
		public override Dictionary<string, List<DBSchemaElementNameContainer>> RetrieveAllElementNames() { return new Dictionary<string, List<DBSchemaElementNameContainer>>(); }
	}
}
