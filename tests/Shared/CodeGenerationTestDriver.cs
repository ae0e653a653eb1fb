using System;
using SD.GalbeRa.DBDriverCore;

namespace Tests.Shared
{
	/// <summary>
	/// Driver of a database with three db types (0: int, 1: nvarchar, 2: datetime), used for the test projects' relational model data, which
	/// is made from the entity model (model first). It reads no database. Loaded by the core from the Drivers folder through its driver.config.
	/// </summary>
	public class CodeGenerationTestDriver : TestDriverBase
	{
		public const string TestDriverID = "0E5E3C5A-7B1D-4C7E-9F39-6A0D3D2B8C11";

		public CodeGenerationTestDriver() : base(3)
		{
			this.DBTypesAsString[2] = "datetime";
			this.DBTypesAsNETType[2] = typeof(DateTime);
			this.NETToDBTypeConversions.Add(new NETToDBTypeConversion(typeof(DateTime), 2));
		}

		protected override void PopulateSchema(DBSchema schemaToPopulate, DBSchemaElementNameContainer elementsToRetrieve)
		{
			throw new NotSupportedException("The test driver reads no database.");
		}

		public override string DBDriverID { get { return TestDriverID; } }
		public override string DBDriverType { get { return "CodeGenerationTest"; } }
	}
}
