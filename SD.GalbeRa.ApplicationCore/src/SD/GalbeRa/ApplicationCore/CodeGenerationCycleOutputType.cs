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
		SourceCode=0x03,

		/// <summary>
		/// Tests. The generator cleans up obsolete files only for this output type.
		/// </summary>
		Tests=0x04,
		/// <summary>
		/// Source code for a new project
		/// </summary>
		NewProject = 0x05,
		/// <summary>
		/// Source code which adds data access to existing projects
		/// </summary>
		AddingDataAccessToExistingProjects = 0x06
	}
}
