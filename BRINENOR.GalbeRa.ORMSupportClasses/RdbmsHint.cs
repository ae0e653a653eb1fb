using System;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// A query hint for the RDBMS, which a hint creator converts into the hint's SQL for its database.
	/// </summary>
	[Serializable]
	public class RdbmsHint
	{
	}
}
