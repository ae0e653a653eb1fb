namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// String constants for known message sources
	/// </summary>
	public static class MessageSourceConstants
	{
		/// <summary>
		/// Project IO messages
		/// </summary>
		public static readonly string ProjectIO = "Project File I/O";
		/// <summary>
		/// Project Validation messages
		/// </summary>
		public static readonly string ProjectValidation = "Project Validation";
		/// <summary>
		/// Project Meta Data Adjustment messages
		/// </summary>
		public static readonly string ProjectMetaDataAdjustment = "Project Relational Model Data Adjustment";
		/// <summary>
		/// Meta Data Retrieval messages
		/// </summary>
		public static readonly string MetaDataRetrieval = "Relational Model data Retrieval";
		/// <summary>
		/// Messages for external sync task processing
		/// </summary>
		public static readonly string PerformingSyncTasks = "Performing Sync Tasks";
		/// <summary>
		/// Source code generation messages (mostly errors)
		/// </summary>
		public static readonly string SourceCodeGeneration = "Source code Generation";
		/// <summary>
		/// Element Search messages (mostly errors)
		/// </summary>
		public static readonly string ElementSearch = "Element Search";
		/// <summary>
		/// Import of external data messages
		/// </summary>
		public static readonly string Import = "Import of external data";
		/// <summary>
		/// General operations messages
		/// </summary>
		public static readonly string GeneralOperations = "General operations";
	}
}
