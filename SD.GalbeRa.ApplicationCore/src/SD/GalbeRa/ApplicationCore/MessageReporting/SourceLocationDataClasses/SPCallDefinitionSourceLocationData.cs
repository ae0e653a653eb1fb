namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a SP call definition element was made.
	/// </summary>
	public class SPCallDefinitionSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public SPCallDefinition Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SPCallDefinitionSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public SPCallDefinitionSourceLocationData(SPCallDefinition source) 
			: base(SourceLocationDataType.SPCallDefinition)
		{
			// A null source is rejected so navigation always has an SP call to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Keeps the reference; the setter is private, so it can't change after construction.
			this.Source = source;
		}
		#endregion
	}
}
