namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using SD.GalbeRa.ApplicationCore.TvfCalls;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a TVf call definition element was made.
	/// </summary>
	public class TvfCallDefinitionSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public TvfCallDefinition Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="TvfCallDefinitionSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public TvfCallDefinitionSourceLocationData(TvfCallDefinition source) 
			: base(SourceLocationDataType.TvfCallDefinition)
		{
			// A null source is rejected so navigation always has a TVF call to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Keeps the reference; the setter is private, so it can't change after construction.
			this.Source = source;
		}
		#endregion
	}
}
