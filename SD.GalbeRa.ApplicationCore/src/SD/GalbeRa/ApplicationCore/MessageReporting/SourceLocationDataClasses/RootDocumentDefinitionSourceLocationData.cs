namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to the rootdocument definition element was made.
	/// </summary>
	public class RootDocumentDefinitionSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public RootDocumentDefinition Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RootDocumentDefinitionSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public RootDocumentDefinitionSourceLocationData(RootDocumentDefinition source) 
			: base(SourceLocationDataType.RootDocumentDefinition)
		{
			// A null source is rejected so navigation always has an element to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Stored as a reference and never replaced after construction.
			this.Source = source;
		}
		#endregion
	}
}
