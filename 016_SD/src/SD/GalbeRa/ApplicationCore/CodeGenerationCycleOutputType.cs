namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Types of code generation cycle output types
	/// </summary>
	public enum CodeGenerationCycleOutputType
	{
		/// <summary>
		/// Create database SQL
		/// </summary>
		CreateDDLSQL=0x01,

		/// <summary>
		/// Update database SQL
		/// </summary>
		UpdateDDLSQL=0x02,

		/// <summary>
		/// source code
		/// </summary>
		SourceCode=0x03
	}
}
